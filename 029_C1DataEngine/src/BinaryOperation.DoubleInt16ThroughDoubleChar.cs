/*
 * Computes element-wise results from two stored columns and writes them to a result column. The
 * first operand is a double column, and the second is a short, sbyte, byte or char column. The
 * results can be long, int, short, sbyte, byte, char, double, float or decimal, depending on the
 * overload. Each process overload walks _resLength result rows in chunks of at most 100000. It
 * reads both operands for a chunk either by contiguous position or through the _filterOids row-id
 * list, then calls the Op overload with the same three array types. It then writes the first count
 * entries of res to _resultColumn at that chunk's offset. The Op bodies here are empty, so the
 * values written are whatever res holds unless a derived class overrides Op. The three buffers
 * come from the caller, are reused for every chunk, and must hold at least min(_resLength, 100000)
 * elements.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// The process overloads read shared state that must be set before they run. _columns[0] and
	/// _columns[1] are the operand columns, and _resultColumn receives the output. _resLength is
	/// the number of rows to produce, _range gives the start position for positional reads, and
	/// _filterOids, when non-null, selects rows by id.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Drives one full pass for a double operand and a short operand, producing char results.
		/// col1, col2 and res are scratch buffers owned by the caller; this method refills them on
		/// each chunk rather than allocating its own.
		/// </summary>
		private void process(double[] col1, short[] col2, char[] res)
		{
			// A non-null _filterOids means the result rows are a subset picked by row id, so row
			// positions come from that list instead of from _range.
			bool filter = (_filterOids != null);
			// Worked case: column Count 1000, _range.Length 200 and StartPosition 300 give 300, so
			// chunk index 0 reads stored row 300. If Count were 200, the column already holds only
			// the range and reading starts at 0. Whenever a filter is present, the start is 0.
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// Decided separately from the first operand because the two columns can differ in
			// Count: one may hold the whole data and the other only the range.
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			// Without a filter, the short-circuit skips _filterOids.Count, so the null list is
			// never dereferenced. With a filter, a column whose Count equals the id count already
			// holds exactly the filtered rows, so it can be read by plain position.
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			// index is the offset into the result column. It advances only at the bottom, after
			// the write, so each WriteArray receives the start of its own chunk. With _resLength 0
			// the body never runs and nothing is written.
			for (long index = 0; index < _resLength; )
			{
				// Caps each chunk at 100000 rows. For example, _resLength 250000 gives chunks of
				// 100000, 100000 and 50000 at index 0, 100000 and 200000. The min is never above
				// 100000, so the cast to int cannot overflow.
				int count = (int)Math.Min(_resLength - index, 100000L);
				// A positional read fetches stored rows starting at index plus the offset found
				// above; otherwise the id list is consulted from entry index onward.
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				// The second operand picks its read mode on its own, so within one chunk one
				// column may be read by position while the other goes through _filterOids.
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// Both operand buffers are filled before this call. Entries past count may still
				// hold values from an earlier, longer chunk, so only the first count are fresh.
				Op(col1, col2, res, count);
				// Writes exactly count elements of res at the chunk's offset, so stale tail
				// entries in the buffer never reach the result column.
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Element-wise hook for a double and a short operand producing char results; process picks
		/// this overload from the static types of its three arrays. The body is empty, so res goes
		/// out unchanged unless a derived class overrides it.
		/// </summary>
		virtual internal void Op(double[] col1, short[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Same chunked cycle for a double and a short operand, producing double results. res must
		/// be at least as long as the largest chunk, which is min(_resLength, 100000) elements.
		/// </summary>
		private void process(double[] col1, short[] col2, double[] res)
		{
			bool filter = (_filterOids != null);
			// Example: when _filterOids is set, this is 0 even if _range.StartPosition is 500,
			// because the row ids already locate each row.
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// Op runs only after both reads of this chunk have finished.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and short operands into double results. After it returns, process writes
		/// res[0] through res[count-1], so those are the entries an override has to set.
		/// </summary>
		virtual internal void Op(double[] col1, short[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a short operand with float results. The reads come
		/// before Op and the write comes after it; moving the write earlier would send the previous
		/// chunk's values, or unset ones, to the column.
		/// </summary>
		private void process(double[] col1, short[] col2, float[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			// Example with 5000 filter ids: a column of Count 5000 is read by position from 0,
			// while a column of Count 1000000 is read through the id list at entries index to
			// index+count-1.
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and short operands into float results; count is never above 100000 and
		/// never below 1 when called from process.
		/// </summary>
		virtual internal void Op(double[] col1, short[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a short operand with decimal results. It has the same
		/// buffer-size requirement as the other overloads: at least min(_resLength, 100000)
		/// elements each.
		/// </summary>
		private void process(double[] col1, short[] col2, decimal[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				// Example of an uneven tail: _resLength 100001 yields one chunk of 100000 and then
				// one of 1.
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and short operands into decimal results. It receives the same reused
		/// buffers on every chunk of a pass.
		/// </summary>
		virtual internal void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with long results. The operand types
		/// differ from the short group, but the position and filter logic is the same.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, long[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			// With no filter, this is true for both operands, and each reads by position from its
			// own start offset.
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into long results; process writes count elements of
		/// res right after it returns.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with int results. Each loop iteration
		/// handles one chunk, and the chunks never overlap.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, int[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				// Example: _resLength 30 gives a single chunk with count 30, so the loop runs
				// once.
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into int results; the empty body leaves res as it
		/// was.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with short results, reading both
		/// operands chunk by chunk before each call to Op.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, short[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// Example: the second column has Count equal to _range.Length, so this is 0 while the
			// first operand may still start at _range.StartPosition.
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into short results, selected by overload resolution
		/// on the three array types.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with sbyte results, so col2 and res
		/// share an element type but remain separate buffers.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, sbyte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// Op gets the chunk length, not the buffer length, since the buffers may be larger
				// than the current chunk.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into sbyte results; the body is empty.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with byte results, writing each chunk
		/// at the same offset it was read for.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, byte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				// Remaining rows are _resLength minus index, which is never zero or negative
				// inside the loop because the loop condition checks it first.
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into byte results; count is the valid length of all
		/// three arrays for this call.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with char results.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, char[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			// The filter and length checks happen once per pass, before the loop, so all chunks
			// use the same read mode for this column.
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into char results.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with double results.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, double[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				// Example: _resLength 200000 gives exactly two full chunks, at index 0 and 100000.
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into double results.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with float results.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, float[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into float results.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and an sbyte operand with decimal results.
		/// </summary>
		private void process(double[] col1, sbyte[] col2, decimal[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				// Advancing by count keeps index equal to the number of result rows already
				// written.
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and sbyte operands into decimal results.
		/// </summary>
		virtual internal void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with long results; the byte group follows
		/// the same flow as the sbyte group.
		/// </summary>
		private void process(double[] col1, byte[] col2, long[] res)
		{
			bool filter = (_filterOids != null);
			// Example without a filter: Count 500 and _range.Length 500 give 0, while Count 800
			// with StartPosition 100 gives 100.
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into long results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with int results.
		/// </summary>
		private void process(double[] col1, byte[] col2, int[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// Changes an override makes to col1 or col2 do not reach the stored columns; only
				// res is written out.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into int results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with short results.
		/// </summary>
		private void process(double[] col1, byte[] col2, short[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into short results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with sbyte results.
		/// </summary>
		private void process(double[] col1, byte[] col2, sbyte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			// With a filter and a mismatched Count, the id list decides which stored rows feed
			// each chunk entry.
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into sbyte results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with byte results.
		/// </summary>
		private void process(double[] col1, byte[] col2, byte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				// The result offset is index alone, with no start offset added, so result row 0 is
				// always the first row produced.
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into byte results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with char results.
		/// </summary>
		private void process(double[] col1, byte[] col2, char[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				// Example: _resLength 99999 stays below the cap, so count is 99999 and the loop
				// ends after one pass.
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into char results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with double results.
		/// </summary>
		private void process(double[] col1, byte[] col2, double[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			// The for header has no increment; index moves only by the count added at the end of
			// each iteration.
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into double results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with float results.
		/// </summary>
		private void process(double[] col1, byte[] col2, float[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into float results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a byte operand with decimal results.
		/// </summary>
		private void process(double[] col1, byte[] col2, decimal[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// A derived Op that throws stops the pass here, leaving earlier chunks already
				// written and later ones unwritten.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and byte operands into decimal results.
		/// </summary>
		virtual internal void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with long results; the char group has no
		/// decimal result overload.
		/// </summary>
		private void process(double[] col1, char[] col2, long[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// The second operand's start offset depends only on its own Count and the filter, not
			// on the first column.
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into long results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with int results.
		/// </summary>
		private void process(double[] col1, char[] col2, int[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into int results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with short results.
		/// </summary>
		private void process(double[] col1, char[] col2, short[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into short results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with sbyte results.
		/// </summary>
		private void process(double[] col1, char[] col2, sbyte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into sbyte results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with byte results.
		/// </summary>
		private void process(double[] col1, char[] col2, byte[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into byte results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with char results; col2 and res have the
		/// same type but are still passed as distinct buffers.
		/// </summary>
		private void process(double[] col1, char[] col2, char[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into char results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with double results.
		/// </summary>
		private void process(double[] col1, char[] col2, double[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into double results.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Chunked driver for a double and a char operand with float results, the last overload in
		/// this group.
		/// </summary>
		private void process(double[] col1, char[] col2, float[] res)
		{
			bool filter = (_filterOids != null);
			long startPosition1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long startPosition2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
			bool fullColumn1 = !filter || _columns[0].Count == _filterOids.Count;
			bool fullColumn2 = !filter || _columns[1].Count == _filterOids.Count;
			for (long index = 0; index < _resLength; )
			{
				int count = (int)Math.Min(_resLength - index, 100000L);
				if (fullColumn1)
					_columns[0].ReadArray(index + startPosition1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, index, col1, count);
				if (fullColumn2)
					_columns[1].ReadArray(index + startPosition2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, index, col2, count);
				// Called once per chunk, with count in the range 1 to 100000.
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(index, res, count);
				index += count;
			}

		}
		/// <summary>
		/// Hook for double and char operands into float results; the empty body leaves res
		/// unchanged unless overridden.
		/// </summary>
		virtual internal void Op(double[] col1, char[] col2, float[] res, int count)
		{
		}
	}
}
