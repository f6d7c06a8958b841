/*
 * Streams two input columns through a typed Op hook in blocks and writes each finished block into
 * the result column, here for a decimal left operand paired with several right-operand and result
 * element types. Each process overload first decides, per input column, whether to read by
 * position or through the _filterOids list, and how far to shift positional reads. It then loops
 * in blocks of up to 100000 rows until _resLength rows are written or _cancelled is set. The
 * virtual Op overloads do nothing in this class, so the per-element work lives in overrides, while
 * process owns buffering, positioning and cancellation. The three arrays passed in serve as
 * scratch buffers that every block refills.
 */
using System;

// ReSharper disable once CheckNamespace
namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		#region process

		/// <summary>
		/// Decimal left, sbyte right, float result. The caller supplies col1, col2 and res, and
		/// every block refills them, so each must hold at least min(_resLength, 100000) elements:
		/// 100000 slots for a _resLength of 250000, but only 40 for a _resLength of 40.
		/// </summary>
		private void process(decimal[] col1, sbyte[] col2, float[] res)
		{
			// A non-null _filterOids means the rows to combine are selected by oid instead of
			// being taken as a contiguous run.
			bool hasFilterOids = _filterOids != null;
			// Start offset for positional reads of the left column. With no filter and a column
			// whose Count differs from _range.Length, reads start at _range.StartPosition. For
			// example, Count 1000 with a range of length 200 starting at 300 gives offset 300, so
			// block position 0 reads row 300. If Count equals the range length, the column already
			// holds just the range and the offset is 0. With a filter the offset is also 0.
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// The same rule is applied to the right column on its own, so one side can be shifted
			// while the other is not, such as a full-length left column combined with a right
			// column already cut to the range.
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// True when the left column is read by position. That is always the case without a
			// filter; with a filter it holds only when the column's Count equals the oid count,
			// meaning the column already holds exactly the filtered rows. Otherwise the oid list
			// drives the read.
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			// Decided separately for the right column, so a pre-filtered column and an unfiltered
			// one can be combined in one pass.
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			// pos counts result rows produced so far. _cancelled is tested only before a block
			// starts, so a started block is read, computed and written in full, and after
			// cancellation the result column holds only the completed blocks. With _resLength 0
			// the body never runs and nothing is read or written.
			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				// Block size is the remaining row count capped at 100000; with _resLength 250000
				// the blocks are 100000, 100000 and 50000. The cap also keeps the value inside int
				// range before the cast.
				int n = (int)Math.Min(_resLength - pos, 100000L);
				// Positional read of n values starting at pos plus the left offset. When filter
				// oids are present, length0 is 0, so a pre-filtered column is read from pos
				// directly.
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				// The else branch passes the oid list together with pos, so row selection comes
				// from the oid entries starting at index pos instead of from consecutive
				// positions.
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Only the first n entries of each buffer belong to this block. On a shorter last
				// block the buffer tails still hold the previous block's values, so an override
				// must go by count, not by array length.
				Op(col1, col2, res, n);

				// Results land at pos in the result column with no range offset, so the result
				// column is indexed from 0 whatever the range start or filter. Only n values are
				// passed, so stale buffer tails are never written.
				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Hook for decimal left, sbyte right and float result. The base does nothing, so without
		/// an override process writes out whatever res already held. An override is expected to
		/// fill res[0] through res[count - 1].
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, sbyte right, decimal result. Only the result buffer type differs from the
		/// overload above, and that type is what selects the matching Op overload at compile time.
		/// </summary>
		private void process(decimal[] col1, sbyte[] col2, decimal[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				// _resLength 100000 gives a single full block, while 100001 gives a block of
				// 100000 and then a block of 1, so the last block may be a single row.
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Must run before WriteArray, because res is reused: writing first would store the
				// previous block's results at the new position.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the decimal/sbyte/decimal combination; count, not res.Length, tells
		/// how many slots are valid.
		/// </summary>
		internal virtual void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// First of the byte right-operand group, with a long result. It uses the same per-column
		/// offsets, the same filter-aware choice of read and the same block loop.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, long[] res)
		{
			bool hasFilterOids = _filterOids != null;
			// Under a filter this is 0 regardless of counts, because positions then come either
			// straight from pos or from the oid list.
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// With 500 oids, a left column of Count 500 is read at positions pos to pos+n-1, while
			// a left column of Count 10000 is read through the oids instead.
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for decimal, byte and long; res stays as it was unless overridden.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, int result, processed by the same block loop.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, int[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			// The loop has no other exit: unless _cancelled becomes true, it runs until pos
			// reaches _resLength.
			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the int result; an override receives one block of up to 100000 rows
		/// per call.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, short result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, short[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Op sees both operand blocks already aligned: col1[i] and col2[i] belong to the
				// same result row pos+i, even when the two columns were read with different
				// offsets or methods.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the short result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, sbyte result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, sbyte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				// Consecutive blocks are written back to back, at positions 0, 100000, 200000 and
				// so on, leaving no gaps in the result column.
				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the sbyte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, byte result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, byte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			// A column of Count 1000 with a range of length 1000 gets offset 0 even if
			// StartPosition is 700, because its length shows it already holds only the range.
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the byte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, char result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, char[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Op is called with n, never with the buffer length, so buffers larger than a
				// block are harmless.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the char result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, double result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, double[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				// pos is passed unshifted: the result column always starts at 0, even when input
				// reads start at _range.StartPosition.
				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the double result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, float result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, float[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the float result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, byte right, decimal result.
		/// </summary>
		private void process(decimal[] col1, byte[] col2, decimal[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Overrides receive both typed buffers and must not assume they were filled by the
				// same read method.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the decimal result.
		/// </summary>
		internal virtual void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// First of the char right-operand group, with a long result; the reading and blocking
		/// rules match the groups above.
		/// </summary>
		private void process(decimal[] col1, char[] col2, long[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				// A char right column can be read positionally while the decimal left column goes
				// through the oids, depending only on how each column's Count compares with the
				// oid count.
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for decimal, char and long.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, int result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, int[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the int result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, short result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, short[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the short result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, sbyte result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, sbyte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the sbyte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, byte result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, byte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the byte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, char result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, char[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the char result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, double result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, double[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the double result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, float result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, float[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the float result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, char right, decimal result.
		/// </summary>
		private void process(decimal[] col1, char[] col2, decimal[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the decimal result.
		/// </summary>
		internal virtual void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// First of the double right-operand group, with a long result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, long[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// A cancellation that arrives while this call runs takes effect only after the
				// block is written and the loop condition is checked again.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for decimal, double and long.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, int result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, int[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the int result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, short result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, short[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the short result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, sbyte result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, sbyte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the sbyte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, byte result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, byte[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the byte result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, char result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, char[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the char result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, double result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, double[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the double result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, float result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, float[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the float result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, double right, decimal result.
		/// </summary>
		private void process(decimal[] col1, double[] col2, decimal[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for the decimal result.
		/// </summary>
		internal virtual void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Float right operand with a long result, using the same offsets, read choice and
		/// 100000-row blocks as every overload above.
		/// </summary>
		private void process(decimal[] col1, float[] col2, long[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Both buffers hold the same n rows of this block; entries past n keep older
				// values.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for decimal, float and long.
		/// </summary>
		internal virtual void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
		}

		#endregion Op

		#region process

		/// <summary>
		/// Decimal left, float right, int result; for a _resLength of 5 the loop runs once with n
		/// equal to 5.
		/// </summary>
		private void process(decimal[] col1, float[] col2, int[] res)
		{
			bool hasFilterOids = _filterOids != null;
			long length0 = !hasFilterOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long length1 = !hasFilterOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool checkCount1 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
			bool checkCount2 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

			for (long pos = 0; pos < _resLength && !_cancelled; )
			{
				int n = (int)Math.Min(_resLength - pos, 100000L);
				if (checkCount1)
					_columns[0].ReadArray(pos + length0, col1, n);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, n);
				if (checkCount2)
					_columns[1].ReadArray(pos + length1, col2, n);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, n);

				// Called once per block, so an override sees a total _resLength rows spread over
				// ceil(_resLength / 100000) calls when not cancelled.
				Op(col1, col2, res, n);

				_resultColumn.WriteArray(pos, res, n);
				pos += n;
			}
		}

		#endregion process

		#region Op

		/// <summary>
		/// Empty base hook for decimal, float and int; without an override the int buffer's current
		/// contents are what get written.
		/// </summary>
		internal virtual void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
		}

		#endregion Op
	}
}
