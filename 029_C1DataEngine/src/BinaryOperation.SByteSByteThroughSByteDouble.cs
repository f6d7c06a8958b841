/*
 * Evaluates a binary operation element by element over two input columns and stores the outcome in
 * a result column, with one process/Op pair for each combination of element types. The first
 * operand is always sbyte; the second is sbyte, byte, char or double; the result is one of several
 * numeric types or char. Each private process overload walks the result length in chunks of at
 * most 100000 rows. For each chunk it fills the two caller-supplied buffers from the inherited
 * _columns[0] and _columns[1], passes them to the matching virtual Op, and writes the result
 * buffer at the same position of _resultColumn. The base Op bodies are empty, so process only
 * moves data and any arithmetic comes from overrides.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace C1.DataEngine
{
	/// <summary>
	/// Every loop here reads the inherited fields _filterOids, _columns, _range, _resLength and
	/// _resultColumn without checking them. Apart from _filterOids, which may be null to mean no
	/// filter, they must be set before any process overload runs.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Chunk loop for sbyte and sbyte operands into a long result. The three buffers are
		/// supplied by the caller and reused for every chunk, each time with the current count.
		/// Each buffer therefore needs room for a full chunk, which is min(_resLength, 100000)
		/// elements.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, long[] res)
		{
			// A null _filterOids means every row of the range is used. The flag decides both the
			// start offsets and the read mode below.
			bool filterOidsExists = _filterOids != null;
			// Sets the start offset for the first column. When a filter exists, or the column
			// already holds exactly _range.Length rows, result row i maps to column row i;
			// otherwise rows shift by _range.StartPosition. Example: StartPosition 500, Length 200
			// and a column Count of 10000 give c = 500, so the first chunk reads from row 500;
			// with a Count of 200, c is 0.
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Applies the same rule to the second column, computed on its own because the two
			// columns can differ in Count. One column can therefore be range-shifted while the
			// other is read from row 0.
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // A column whose Count equals the number of filter oids is treated as already filtered
            // and read as a plain run. Because c is 0 whenever a filter exists, that run starts at
            // row i. Any other column, when a filter is present, is fetched through _filterOids.
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			// i is the number of result rows already handled. It is the write position in
			// _resultColumn, the index into the filter list, and, after adding c or c2, the row
			// offset for contiguous reads.
			long i = 0;
			// A _resLength of zero or less skips the loop, so nothing is read, computed or
			// written. Otherwise every pass has a count of at least 1.
			while (i < _resLength)
			{
				// The chunk size is capped at 100000, so the int cast cannot overflow. Example: a
				// _resLength of 250000 gives chunks of 100000, 100000 and 50000, starting at i =
				// 0, 100000 and 200000.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					// The filtered read passes the filter list and the chunk start i in place of a
					// row offset. The range offset c plays no part on this path.
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				// Op runs only after both buffers have been read for this chunk, and it gets the
				// same count. In this base class Op is empty, so without an override res is
				// written back with whatever it already held.
				Op(col1, col2, res, count);
				// Writing at i, the same index used for the reads, keeps result row k aligned with
				// input row k of the range or filter list.
				_resultColumn.WriteArray(i, res, count);
				// Advancing i only after the write keeps it equal to the rows stored. The final
				// chunk is the exact remainder, so the loop stops at _resLength.
				i += count;
			}
		}

		/// <summary>
		/// Hook called once per chunk, with count entries of the current chunk in col1 and col2.
		/// Entries at or past count are not part of this chunk.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Same read, Op, write sequence as the long variant, but with an int[] result buffer.
		/// Overload resolution on the three buffer types picks which Op is called.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, int[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and sbyte operands into an int result, called once per chunk from
		/// the overload above.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// short[] result variant. The offsets c and c2 and the two contiguity flags are recomputed
		/// on each call from the current _filterOids, _range and column counts.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, short[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a short result. Whatever this method or an override leaves in res for the
		/// chunk is what gets written.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// sbyte[] result variant, where both operands and the result share one element type. The
		/// control flow is unchanged.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, sbyte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook with sbyte operands and an sbyte result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// byte[] result variant of the same chunked loop for two sbyte columns.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, byte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				// count is never 0 here, because the loop condition guarantees at least one
				// remaining row.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a byte result. It is never called with a count of 0, since process ends
		/// before an empty chunk.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// char[] result variant, so the char[] overload of WriteArray is the one used on
		/// _resultColumn.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, char[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook producing a char result from two sbyte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// double[] result variant. Both input buffers are still sbyte[], so only the result type
		/// changes.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, double[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a double result from two sbyte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// float[] result variant for two sbyte columns.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, float[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a float result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// decimal[] result variant, the last one whose second operand is sbyte.
		/// </summary>
		private void process(sbyte[] col1, sbyte[] col2, decimal[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a decimal result from two sbyte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// First overload with a byte second column: col2 is byte[] while col1 stays sbyte[], and
		/// the result is long[]. The two columns still get separate offsets and read modes.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, long[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					// The second column reads from i + c2, not i + c. This matters when only one
					// of the columns holds exactly _range.Length rows.
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and byte operands into a long result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// int[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, int[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and byte operands into an int result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// short[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, short[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and byte operands into a short result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// sbyte[] result with a byte second operand. The result element type matches the first
		/// column, not the second.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, sbyte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for an sbyte result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// byte[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, byte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					// A filtered read of the first column can happen on the same chunk as a
					// contiguous read of the second, since each column's flag is independent.
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a byte result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// char[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, char[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a char result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// double[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, double[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a double result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// float[] result variant for sbyte and byte operands.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, float[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a float result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// decimal[] result variant, closing the group whose second operand is byte.
		/// </summary>
		private void process(sbyte[] col1, byte[] col2, decimal[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a decimal result from sbyte and byte operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// First overload with a char second column. The loop fills a char buffer from _columns[1]
		/// and a long[] result.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, long[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
				}
				else
				{
					// The filtered char read, like every filtered read here, indexes the filter
					// list from i. It is chosen only when a filter exists and the second column's
					// Count differs from the oid count.
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty hook for sbyte and char operands into a long result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// int[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, int[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and char operands into an int result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// short[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, short[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and char operands into a short result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// sbyte[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, sbyte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for an sbyte result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// byte[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, byte[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a byte result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// char[] result variant, where the result shares the char element type of the second
		/// column.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, char[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a char result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// double[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, double[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a double result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// float[] result variant for sbyte and char operands.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, float[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a float result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// decimal[] result variant, the last one whose second operand is char.
		/// </summary>
		private void process(sbyte[] col1, char[] col2, decimal[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for a decimal result from sbyte and char operands.
		/// </summary>
		internal virtual void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Overload with a double second column and a long result. In this class the double group
		/// has only long and int results.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, long[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					// Contiguous read of the double column. With no filter and a Count different
					// from _range.Length, it starts at row StartPosition + i.
					_columns[1].ReadArray(i + c2, col2, count);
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
		/// Empty hook for sbyte and double operands into a long result.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// int[] result variant for sbyte and double operands. It is the last process overload,
		/// with the same flow as all the others.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, int[] res)
		{
			bool filterOidsExists = _filterOids != null;
			long c = filterOidsExists || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long c2 = filterOidsExists || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool isCol1Contiguous = !filterOidsExists || _columns[0].Count == _filterOids.Count;
            bool isCol2Contiguous = !filterOidsExists || _columns[1].Count == _filterOids.Count;
			long i = 0;
			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (isCol1Contiguous)
				{
					_columns[0].ReadArray(i + c, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}
				if (isCol2Contiguous)
				{
					_columns[1].ReadArray(i + c2, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}
				// Op sees both filled buffers and the shared count before the write at position i.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Final hook, for sbyte and double operands into an int result. Its base body is empty
		/// like every Op in this class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
		}
	}
}
