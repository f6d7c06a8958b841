/*
 * Applies a two-input, element-by-element operation over two source columns and stores the output
 * in a result column, one block of at most 100000 rows at a time. Each private process overload is
 * the driver for one combination of left, right and result element types. It fills the caller's
 * two input buffers from _columns[0] and _columns[1], calls the matching virtual Op for that
 * block, and writes res into _resultColumn at the same row offset. Rows are read either
 * contiguously from a start position or indirectly through _filterOids, and each column makes that
 * choice on its own. The Op bodies here are empty, so the per-element arithmetic comes from
 * overrides.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds one process/Op pair per supported type triple: int with float, int with decimal, short
	/// with long, and short with int, across several result types. Every process shares the same
	/// inherited state: _columns, _range, _filterOids, _resLength and _resultColumn.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// The driver for an int left column, a float right column and a double result. The caller
		/// owns all three buffers, and they are reused for every block. Each buffer must hold at
		/// least min(_resLength, 100000) elements, or a read, Op or write runs past its end.
		/// </summary>
		private void process(int[] col1, float[] col2, double[] res)
		{
			// A non-null _filterOids means the rows to process are a list of row ids, not a
			// contiguous range.
			bool hasFilter = _filterOids != null;
			// A column whose Count equals _range.Length is treated as already cut down to the
			// range, so reading starts at 0. A full-length column must be offset. For example,
			// with StartPosition 500, Length 1000 and Count 5000, this gives 500, and the first
			// block reads rows 500 onward. When a filter is present the offset is 0, because reads
			// then follow the ids or the column is already filter-sized.
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			// Without a filter this is true, so the read is positional; the short-circuit also
			// keeps _filterOids.Count from being touched while it is null. With a filter, a column
			// whose Count matches the id count holds only the filtered rows and is read
			// positionally. Any other column is gathered through the ids.
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			// _resLength is the total number of result rows. If it is zero or negative, the loop
			// body never runs and nothing is read or written.
			while (done < _resLength)
			{
				// Caps each block at 100000 rows. For example, _resLength 250000 gives blocks of
				// 100000, 100000 and 50000. The cast to int cannot overflow because the value
				// never exceeds 100000, and the block is at least 1 while rows remain, so the loop
				// always advances.
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					// Contiguous read of chunk values starting at row done + startPos1, placed at
					// the start of col1.
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					// Gather read: takes chunk ids from _filterOids beginning at index done and
					// loads the values of those rows into col1, in id order.
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					// The right column uses its own offset and its own mode, so one input can be
					// range-sized or filter-sized while the other spans the whole table.
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// Both inputs must be loaded before Op runs. Only the first chunk entries of each
				// buffer are current; on a short last block, entries past chunk still hold the
				// previous block's values.
				Op(col1, col2, res, chunk);
				// The result is written at offset done with no start position added. The result
				// column is therefore indexed from 0 regardless of where the source rows came
				// from, and only chunk entries of res are written.
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty in this class, so without an override res is written back with whatever the buffer
		/// already held. An override must fill res at indexes 0 to count-1 from col1 and col2 at
		/// the same index, because process writes exactly count entries afterwards.
		/// </summary>
		internal virtual void Op(int[] col1, float[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// The same block loop with a float result buffer; the int and float inputs go to the
		/// float-result Op.
		/// </summary>
		private void process(int[] col1, float[] col2, float[] res)
		{
			bool hasFilter = _filterOids != null;
			// For example, with Length 1000, a right column of Count 1000 gets offset 0 while a
			// left column of Count 5000 gets StartPosition, so the two read different row numbers
			// for the same block.
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// Op receives the full-size buffers plus count, so it must limit itself to count
				// elements rather than use the array lengths.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Hook for the int and float inputs with a float result; it is empty here, and process
		/// relies on it filling res for the first count rows.
		/// </summary>
		internal virtual void Op(int[] col1, float[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// The same loop with a decimal result. The result buffer element type selects both this
		/// process overload and the Op overload it calls.
		/// </summary>
		private void process(int[] col1, float[] col2, decimal[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				// The block size stays at 100000 rows whatever the element type, so a decimal
				// buffer of that size takes more memory than the int or short ones.
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int and float inputs with a decimal result; any conversion between float
		/// and decimal is left entirely to an override.
		/// </summary>
		internal virtual void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// The first of the drivers whose right column holds decimal values, here producing long
		/// results. The loop and the offset and filter rules are the same as in the float-input
		/// drivers.
		/// </summary>
		private void process(int[] col1, decimal[] col2, long[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					// The decimal column is read with the same offset rule; its start position
					// depends only on its own Count, not on the int column.
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				// Each write covers rows done to done + chunk - 1 of the result column.
				// Consecutive blocks therefore cover 0 to _resLength - 1 with no gaps or overlap,
				// provided the Op override fills every entry.
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing long; process writes res unchanged if it is
		/// not overridden.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces int results.
		/// </summary>
		private void process(int[] col1, decimal[] col2, int[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// A block is processed fully before the next read replaces the input buffers, so
				// Op never sees values from two blocks at once within its first count entries.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing int.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces short results. The narrower result type
		/// changes only the buffer passed to Op and to WriteArray.
		/// </summary>
		private void process(int[] col1, decimal[] col2, short[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing short; how out-of-range values are handled is
		/// up to an override.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces sbyte results.
		/// </summary>
		private void process(int[] col1, decimal[] col2, sbyte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// The same hand-off as the other drivers: the sbyte buffer is filled by Op and
				// then stored for this block.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing sbyte.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces byte results.
		/// </summary>
		private void process(int[] col1, decimal[] col2, byte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// Op and WriteArray both receive chunk, so the byte buffer may be longer than the
				// block without extra entries being stored.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing byte.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces char results; the char buffer is handled
		/// exactly like the numeric ones.
		/// </summary>
		private void process(int[] col1, decimal[] col2, char[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing char.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces double results.
		/// </summary>
		private void process(int[] col1, decimal[] col2, double[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing double.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver that produces float results.
		/// </summary>
		private void process(int[] col1, decimal[] col2, float[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing float.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// The int with decimal driver whose result is also decimal.
		/// </summary>
		private void process(int[] col1, decimal[] col2, decimal[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for int with decimal producing decimal.
		/// </summary>
		internal virtual void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// The first driver with a short left column and a long right column, here producing long
		/// results. The offset and filter rules are applied to each column separately, exactly as
		/// before.
		/// </summary>
		private void process(short[] col1, long[] col2, long[] res)
		{
			// In the filtered case, the id list's Count is compared against each column, so a
			// short column and a long column can take different read modes.
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// With a filter, both gathered inputs take ids from the same index done, so
				// position i in col1 and col2 refers to the same row id.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing long.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces int results.
		/// </summary>
		private void process(short[] col1, long[] col2, int[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing int.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces short results.
		/// </summary>
		private void process(short[] col1, long[] col2, short[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing short.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces sbyte results.
		/// </summary>
		private void process(short[] col1, long[] col2, sbyte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing sbyte.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces byte results.
		/// </summary>
		private void process(short[] col1, long[] col2, byte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing byte.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces char results.
		/// </summary>
		private void process(short[] col1, long[] col2, char[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing char.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces double results.
		/// </summary>
		private void process(short[] col1, long[] col2, double[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing double.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces float results.
		/// </summary>
		private void process(short[] col1, long[] col2, float[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing float.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// The short with long driver that produces decimal results.
		/// </summary>
		private void process(short[] col1, long[] col2, decimal[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with long producing decimal.
		/// </summary>
		internal virtual void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// The first driver with a short left column and an int right column, here producing long
		/// results. Like the others, it reads, calls Op and writes one block at a time.
		/// </summary>
		private void process(short[] col1, int[] col2, long[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				// For example, _resLength 100000 gives exactly one full block and the loop ends
				// with done equal to 100000, while _resLength 100001 gives a second block of 1
				// row.
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing long.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces int results.
		/// </summary>
		private void process(short[] col1, int[] col2, int[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing int.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces short results.
		/// </summary>
		private void process(short[] col1, int[] col2, short[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing short.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces sbyte results.
		/// </summary>
		private void process(short[] col1, int[] col2, sbyte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing sbyte.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces byte results.
		/// </summary>
		private void process(short[] col1, int[] col2, byte[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing byte.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces char results.
		/// </summary>
		private void process(short[] col1, int[] col2, char[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing char.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces double results.
		/// </summary>
		private void process(short[] col1, int[] col2, double[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing double.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, double[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces float results.
		/// </summary>
		private void process(short[] col1, int[] col2, float[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing float.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// The short with int driver that produces decimal results, the last type triple in this
		/// class.
		/// </summary>
		private void process(short[] col1, int[] col2, decimal[] res)
		{
			bool hasFilter = _filterOids != null;
			long startPos1 = (hasFilter || _columns[0].Count == _range.Length) ? 0L : _range.StartPosition;
			long startPos2 = (hasFilter || _columns[1].Count == _range.Length) ? 0L : _range.StartPosition;
			bool sameLength1 = !hasFilter || _columns[0].Count == _filterOids.Count;
			bool sameLength2 = !hasFilter || _columns[1].Count == _filterOids.Count;
			long done = 0L;
			while (done < _resLength)
			{
				int chunk = (int)Math.Min(_resLength - done, 100000L);
				if (sameLength1)
				{
					_columns[0].ReadArray(done + startPos1, col1, chunk);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, done, col1, chunk);
				}
				if (sameLength2)
				{
					_columns[1].ReadArray(done + startPos2, col2, chunk);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, done, col2, chunk);
				}
				// As in every driver, Op runs only after both reads for the block have finished,
				// and the write follows directly.
				Op(col1, col2, res, chunk);
				_resultColumn.WriteArray(done, res, chunk);
				done += chunk;
			}
		}

		/// <summary>
		/// Empty hook for short with int producing decimal; an override must fill res for indexes 0
		/// to count-1.
		/// </summary>
		internal virtual void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
		}
	}
}
