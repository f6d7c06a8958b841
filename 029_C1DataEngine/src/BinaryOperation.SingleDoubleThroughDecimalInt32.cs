/*
 * Evaluates a two-operand operation over two input columns and stores the output in a result
 * column, working in batches of at most 100000 rows. Each process overload handles one combination
 * of element types. It decides where each operand column is read from, fills the caller-supplied
 * col1 and col2 buffers batch by batch, passes them to the Op overload with the same signature,
 * and writes res back to _resultColumn at the same position. All overloads share _columns
 * (operands at indexes 0 and 1), _range, _filterOids, _resLength and _resultColumn. The Op
 * overloads here have empty bodies, so the actual computation is whatever a derived class
 * overrides them with.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Pairs each type combination with two methods: a private process loop that moves data and a
	/// virtual Op that computes one batch. The process overloads differ only in buffer element
	/// types, so overload resolution on the arrays passed in picks the loop, and the loop then
	/// calls the Op with the matching signature.
	/// </summary>
	internal class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Streams a float operand 1 and a double operand 2 into a decimal result. col1, col2 and
        /// res are reused for every batch, so each needs at least min(_resLength, 100000) elements;
        /// a shorter array would make a read, Op or write run past its end. Each pass overwrites
        /// the buffers, so after return they hold only the last batch.
        /// </summary>
        void process(float[] col1, double[] col2, decimal[] res)
        {
			// A non-null _filterOids means the result covers only the rows it lists, and both
			// offsets below then become zero.
			bool useFilterOids = _filterOids != null;
            // Without a filter, a column whose Count equals the range length is taken to hold just
            // the range, so reading starts at 0. A longer column is read from
            // _range.StartPosition. Example: with StartPosition 500 and Length 1000, a 1000-row
            // column reads from i and a 5000-row column reads from 500 + i.
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// With a filter, a column whose Count already equals _filterOids.Count is read
			// contiguously, and a column of any other size is read through the filter's row list.
			// Without a filter this flag is true, so the plain read path is used.
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			// i is the row index in the result, shared by both reads and the write, which keeps
			// the three aligned row for row.
			long i = 0;

			// If _resLength is zero or negative, the loop body never runs and nothing is written
			// to _resultColumn.
			while (i < _resLength)
			{
				// The minimum is taken in long before the cast, so the int never exceeds 100000
				// even when _resLength is beyond the int range. Example: _resLength 250000 gives
				// batches of 100000, 100000 and 50000, with i at 0, 100000 and 200000.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					// Plain path: reads count consecutive values starting at i plus the offset
					// chosen above.
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					// Filter path: this overload receives the position i within the filter list,
					// so batch boundaries follow the filter entries, not raw row numbers.
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				// Operand 2 chooses its read path independently, so one operand can be gathered
				// through the filter while the other is read as a block.
				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}

				// On the final, shorter batch only the first count elements of each buffer are
				// current; an override must not use anything past count.
				Op(col1, col2, res, count);
				// The write targets position i with no range offset, so the result column is
				// filled from 0 to _resLength - 1 whatever origin the inputs had.
				_resultColumn.WriteArray(i, res, count);
				// Advancing by count instead of a fixed 100000 makes the loop stop exactly at
				// _resLength.
				i += count;
			}
        }

        /// <summary>
        /// Batch hook for float and double operands producing decimal. The body is empty, so
        /// without an override res is written back as it stands; an override fills res[0] to
        /// res[count - 1] from col1 and col2 at the same index.
        /// </summary>
        internal virtual void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a long result. The offsets and read-path flags are computed
        /// once, before the first batch, from _columns, _range and _filterOids as they are when the
        /// call begins.
        /// </summary>
        void process(float[] col1, float[] col2, long[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Example: with range Length 1000, column 1 Count 1000 and _resLength 1000, the offset
			// is 0 and the single batch reads rows 0 to 999 of that column.
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into long; res elements are 64-bit signed integers.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with an int result. As in every overload, each array must have room
        /// for min(_resLength, 100000) elements.
        /// </summary>
        void process(float[] col1, float[] col2, int[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				// At the boundary, _resLength 100001 gives one batch of 100000 and a second of 1,
				// so the last Op call sees count 1.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into int; stored values are 32-bit signed integers.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a short result.
        /// </summary>
        void process(float[] col1, float[] col2, short[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// Example with a 300-entry filter: a column of 300 rows is read as a block from i,
			// while a column of 5000 rows is gathered through the 300 listed positions.
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into short; stored values must lie between -32768 and 32767.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with an sbyte result.
        /// </summary>
        void process(float[] col1, float[] col2, sbyte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				// When _resLength is below 100000, one batch covers every row and the loop runs
				// once.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into sbyte; stored values must lie between -128 and 127.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a byte result.
        /// </summary>
        void process(float[] col1, float[] col2, byte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			// The Count comparison is reached only when a filter exists. Without one the ||
			// short-circuits, so _filterOids is never dereferenced while null.
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into byte; stored values must lie between 0 and 255.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a char result.
        /// </summary>
        void process(float[] col1, float[] col2, char[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into char; each stored element is a UTF-16 code unit from 0 to
        /// 65535.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a double result.
        /// </summary>
        void process(float[] col1, float[] col2, double[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				// i stays long while count is int, so row positions beyond the int range still
				// work; only the per-batch length is narrowed.
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into double.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a float result; operands and result share one element type but
        /// arrive as three separate buffers.
        /// </summary>
        void process(float[] col1, float[] col2, float[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for two floats into float.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Two float operands with a decimal result.
        /// </summary>
        void process(float[] col1, float[] col2, decimal[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
				}
				else
				{
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}

				Op(col1, col2, res, count);
				// Each write happens before i advances, so batch k starts at position k times
				// 100000. Example: the third batch writes from position 200000.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
        }

        /// <summary>
        /// Hook for two floats into decimal.
        /// </summary>
        internal virtual void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Float operand 1 and decimal operand 2 with a long result. The overloads from here to 765
        /// all read operand 2 as decimal.
        /// </summary>
        void process(float[] col1, decimal[] col2, long[] res)
        {
			bool useFilterOids = _filterOids != null;
            // Each offset depends only on its own column's Count. Operand 1 with Count equal to
            // the range length reads from i, while operand 2 with a larger Count reads from
            // StartPosition + i in the same batch.
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into long.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with an int result.
        /// </summary>
        void process(float[] col1, decimal[] col2, int[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
				}
				else
				{
					// The gather for operand 2 uses the same _filterOids and the same i as operand
					// 1, so both operands refer to the same filtered row at each buffer index.
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
        }

        /// <summary>
        /// Hook for float and decimal into int.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a short result.
        /// </summary>
        void process(float[] col1, decimal[] col2, short[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into short; values must fit -32768 to 32767.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with an sbyte result.
        /// </summary>
        void process(float[] col1, decimal[] col2, sbyte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into sbyte; values must fit -128 to 127.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a byte result.
        /// </summary>
        void process(float[] col1, decimal[] col2, byte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into byte; values must fit 0 to 255.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a char result.
        /// </summary>
        void process(float[] col1, decimal[] col2, char[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into char; elements are UTF-16 code units.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a double result.
        /// </summary>
        void process(float[] col1, decimal[] col2, double[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into double.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a float result.
        /// </summary>
        void process(float[] col1, decimal[] col2, float[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into float.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Float and decimal operands with a decimal result.
        /// </summary>
        void process(float[] col1, decimal[] col2, decimal[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for float and decimal into decimal.
        /// </summary>
        internal virtual void Op(float[] col1, decimal[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Decimal operand 1 and long operand 2 with a long result. The overloads from here to 1125
        /// read operand 1 as decimal and operand 2 as long.
        /// </summary>
        void process(decimal[] col1, long[] col2, long[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
				}
				else
				{
					// When both operands take the filter path, each batch makes two gathers over
					// the same count filter entries starting at i.
					_columns[1].ReadArray(_filterOids, i, col2, count);
				}

				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
        }

        /// <summary>
        /// Hook for decimal and long into long.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with an int result.
        /// </summary>
        void process(decimal[] col1, long[] col2, int[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into int.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a short result.
        /// </summary>
        void process(decimal[] col1, long[] col2, short[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into short; values must fit -32768 to 32767.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with an sbyte result.
        /// </summary>
        void process(decimal[] col1, long[] col2, sbyte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into sbyte; values must fit -128 to 127.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a byte result.
        /// </summary>
        void process(decimal[] col1, long[] col2, byte[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into byte; values must fit 0 to 255.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a char result.
        /// </summary>
        void process(decimal[] col1, long[] col2, char[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into char.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a double result.
        /// </summary>
        void process(decimal[] col1, long[] col2, double[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into double.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a float result.
        /// </summary>
        void process(decimal[] col1, long[] col2, float[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into float.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long operands with a decimal result.
        /// </summary>
        void process(decimal[] col1, long[] col2, decimal[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and long into decimal.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Decimal operand 1 and int operand 2 with a long result.
        /// </summary>
        void process(decimal[] col1, int[] col2, long[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and int into long.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and int operands with an int result; the loop has the same shape as every other
        /// overload, and only the element types differ.
        /// </summary>
        void process(decimal[] col1, int[] col2, int[] res)
        {
			bool useFilterOids = _filterOids != null;
            long origin1Offset = useFilterOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			long origin2Offset = useFilterOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
			bool origin1IsSameSize = !useFilterOids || _columns[0].Count == _filterOids.Count;
			bool origin2IsSameSize = !useFilterOids || _columns[1].Count == _filterOids.Count;

			long i = 0;

			while (i < _resLength)
			{
				int count = (int)Math.Min(_resLength - i, 100000L);
				if (origin1IsSameSize)
				{
					_columns[0].ReadArray(i + origin1Offset, col1, count);
				}
				else
				{
					_columns[0].ReadArray(_filterOids, i, col1, count);
				}

				if (origin2IsSameSize)
				{
					_columns[1].ReadArray(i + origin2Offset, col2, count);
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
        /// Hook for decimal and int into int; stored values are 32-bit signed integers.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
        }
    }
}
