/*
 * Runs element-wise binary operations over two source columns. The first column holds float values
 * and the second holds short, sbyte, byte or char values, and the result column can have one of
 * several element types. Each private process overload streams both inputs in chunks of at most
 * 100000 rows into caller-supplied buffers. It passes each chunk to the virtual Op overload with
 * the same parameter types, then writes the filled result buffer to _resultColumn at the chunk's
 * row offset. The fields _columns, _range, _filterOids, _resLength, _cancelled and _resultColumn
 * are only read here. Every Op body in this class is empty, so the arithmetic must come from
 * overrides.
 */
namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Reads column 0 as float and column 1 as short, and produces byte results. col1, col2 and
		/// res are refilled on every chunk rather than sized to the whole column, and column 0
		/// always goes into col1 and column 1 into col2.
		/// </summary>
		private void process(float[] col1, short[] col2, byte[] res)
		{
			// A non-null _filterOids puts the method into filtered mode, and the offsets below are
			// then forced to 0.
			bool useFilteredOids = _filterOids != null;

			// A column whose Count equals _range.Length already covers just the range, so it is
			// read from 0. A longer column is read from _range.StartPosition. Example:
			// StartPosition 500, Length 1000 and Count 5000 give position_0 = 500, so result row 0
			// comes from source row 500.
			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// True selects the sequential read below. That happens when there is no filter, or
			// when the column already has exactly one row per filter entry. Otherwise the column
			// is read together with _filterOids.
			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			// _cancelled is checked only between chunks. A cancel therefore stops after the
			// current chunk is written and leaves later rows of _resultColumn unwritten. A
			// _resLength of 0 skips the loop, and nothing is read or written.
			while (i < _resLength && !_cancelled)
			{
				// The cast to int cannot overflow because the value never exceeds 100000. Example:
				// _resLength 250000 gives chunks of 100000, 100000 and 50000 starting at i = 0,
				// 100000 and 200000.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// Only the first count entries of each buffer belong to this chunk. In a short
				// final chunk, the tails of col1, col2 and res still hold values from the previous
				// chunk.
				Op(col1, col2, res, count);

				// The write goes to offset i, not i + position_0, because the result column is
				// indexed from 0 over the range or filter.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The body is empty, so without an override res reaches WriteArray holding whatever it
		/// already contained. Only the first count entries of res are written out.
		/// </summary>
		virtual internal void Op(float[] col1, short[] col2, byte[] res, int count)
		{ }

		private void process(float[] col1, short[] col2, char[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// Each column is judged on its own, so under a filter one column can be read
			// sequentially while the other goes through _filterOids. Example: a filter of 300
			// entries with column 0 Count 300 and column 1 Count 5000 gives useOids_0 true and
			// useOids_1 false.
			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// In filtered mode position_1 is 0, so this branch reads rows i to i + count - 1
				// of a column that already has one row per filter entry.
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The char result buffer filled here is passed unchanged to _resultColumn on the
				// next step.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float-by-short operations that yield char. The base leaves res
		/// untouched.
		/// </summary>
		virtual internal void Op(float[] col1, short[] col2, char[] res, int count)
		{ }

		private void process(float[] col1, short[] col2, double[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			// i counts result rows, not source rows, so the loop ends at _resLength whatever the
			// source column sizes are.
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// Without a filter this branch always takes the sequential read, because useOids_1
				// is true whenever _filterOids is null.
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty. A subclass supplies the float-by-short computation that yields
		/// double.
		/// </summary>
		virtual internal void Op(float[] col1, short[] col2, double[] res, int count)
		{ }

		private void process(float[] col1, short[] col2, float[] res)
		{
			bool useFilteredOids = _filterOids != null;

			// With no filter and both columns longer than the range, both offsets equal
			// _range.StartPosition, so the two inputs stay row-aligned.
			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// Op is called with both input chunks already loaded. For every k below count,
				// col1[k] and col2[k] come from the same result row i + k.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float-by-short operations with a float result. The base writes
		/// nothing into res.
		/// </summary>
		virtual internal void Op(float[] col1, short[] col2, float[] res, int count)
		{ }

		private void process(float[] col1, short[] col2, decimal[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// count is at least 1 inside the loop, because the loop only runs while i <
				// _resLength.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty body leaves the decimal buffer as it was, and WriteArray then stores those
		/// values.
		/// </summary>
		virtual internal void Op(float[] col1, short[] col2, decimal[] res, int count)
		{ }

		/// <summary>
		/// Float by sbyte into long. It runs the same read, Op and write cycle per chunk, with an
		/// sbyte buffer for column 1.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, long[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Example: _resLength 100000 gives one full chunk of 100000. _resLength 100001
				// adds a second chunk of count 1 at i = 100000.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so the long results depend entirely on an override.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, int[] res)
		{
			// The mode and both flags are computed once, before the loop, and are not rechecked
			// per chunk.
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// Both reads for the chunk finish before Op runs, so the operation never sees a
				// half-loaded chunk.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by sbyte into int. The count argument bounds the valid prefix
		/// of each buffer.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, short[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// Example without a filter: StartPosition 200, Length 50 and column 1 Count 50 give
			// position_1 = 0, because that column already holds just the range.
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				// WriteArray receives the same count used by both reads, which keeps result rows
				// aligned with the input chunk.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty base leaves the short results unset, and they are then written as they stand.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{ }

		/// <summary>
		/// Float by sbyte into sbyte. The result and column 1 share an element type but use
		/// separate buffers.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, sbyte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// Example: a filter of 1000 entries and column 0 Count 1000 give useOids_0 true. The
			// read then starts at i, because position_0 is 0 in filtered mode.
			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				// Advancing by count instead of by 100000 makes the short final chunk end the loop
				// exactly at _resLength.
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by sbyte into sbyte. The base does no work.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, byte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			// i is a long, so result columns longer than the int range can be walked. Only the
			// per-chunk count is narrowed to int.
			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// res is filled as byte values, here from float and sbyte inputs.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty base body means the byte results come from an override.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, char[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// The filtered branch passes i, the chunk's start within the result, together with
				// _filterOids. The sequential branch passes i plus an offset instead.
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by sbyte into char. The base leaves res untouched.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, double[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			// A cancel raised while Op or WriteArray is running takes effect only at this check,
			// before the next chunk.
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The double buffer holds results for the current chunk only, since each pass
				// overwrites it from index 0.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so an override must produce the double values.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, float[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The same col1, col2 and res arrays are passed on every pass, so their contents
				// change from chunk to chunk.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by sbyte into float. The base writes nothing.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{ }

		private void process(float[] col1, sbyte[] col2, decimal[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// The offset for column 1 is chosen independently of column 0, so columns of different
			// lengths still line up on the same result row.
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				// After the last chunk, i equals _resLength unless _cancelled stopped the loop
				// earlier.
				i += count;
			}
		}

		/// <summary>
		/// The empty body leaves the decimal results to an override.
		/// </summary>
		virtual internal void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{ }

		/// <summary>
		/// Float by byte into long. Only the element type of column 1 differs from the sbyte
		/// overloads.
		/// </summary>
		private void process(float[] col1, byte[] col2, long[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// A chunk never crosses _resLength. Example: i = 300000 and _resLength 320000 give
				// count 20000.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by byte into long. The base does nothing.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, long[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, int[] res)
		{
			bool useFilteredOids = _filterOids != null;

			// With a filter set, offsets are 0 even for columns longer than the range. Rows then
			// come either through _filterOids or from a column that is already filtered.
			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// Op is the only step that computes values, and everything else in the loop moves
				// data.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base leaves the int results unset, so an override is needed.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, int[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, short[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// Example: _resLength 7 gives a single chunk with count 7, and the loop then ends
				// at i = 7.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by byte into short. The body is empty.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, short[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, sbyte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			// useOids_1 is false only when a filter exists and column 1 Count differs from
			// _filterOids.Count.
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so the sbyte results come from an override.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{ }

		/// <summary>
		/// Float by byte into byte. Column 1 and the result share the byte type but are read from
		/// and written to separate buffers.
		/// </summary>
		private void process(float[] col1, byte[] col2, byte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The result for row i + k belongs at res[k], matching the offset WriteArray uses
				// next.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by byte into byte. The base does nothing.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, byte[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, char[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			// Under a filter, the loop still runs to _resLength and not to _filterOids.Count.
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty base leaves the char results unset.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, char[] res, int count)
		{ }

		/// <summary>
		/// Float by byte into double.
		/// </summary>
		private void process(float[] col1, byte[] col2, double[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				// Each pass advances i by the number of rows it just wrote, so no result row is
				// written twice.
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by byte into double. The base writes nothing.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, double[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, float[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// The chunk size cap of 100000 keeps each buffer load bounded no matter how large
				// _resLength is.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so the float results come from an override.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, float[] res, int count)
		{ }

		private void process(float[] col1, byte[] col2, decimal[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				// Rows are written in ascending order of i, one chunk per pass.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by byte into decimal. The base leaves res unchanged.
		/// </summary>
		virtual internal void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{ }

		/// <summary>
		/// Float by char into long. Column 1 is read into a char buffer.
		/// </summary>
		private void process(float[] col1, char[] col2, long[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The long results for this chunk are produced here from the float and char
				// inputs.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so an override supplies the computation.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, long[] res, int count)
		{ }

		private void process(float[] col1, char[] col2, int[] res)
		{
			bool useFilteredOids = _filterOids != null;

			// When _range.Length equals the Count of column 1, that column is read from its start
			// even though _range.StartPosition may be non-zero.
			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by char into int. The base does nothing.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, int[] res, int count)
		{ }

		private void process(float[] col1, char[] col2, short[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			// The loop stops as soon as _cancelled is true, even when i is still short of
			// _resLength.
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty base leaves the short results unset.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, short[] res, int count)
		{ }

		private void process(float[] col1, char[] col2, sbyte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				// Example: _resLength 150000 gives chunks of 100000 and then 50000, with the
				// second starting at i = 100000.
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by char into sbyte. The body is empty.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{ }

		private void process(float[] col1, char[] col2, byte[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				// The minimum keeps the last chunk from reading past _resLength.
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so the byte results come from an override.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, byte[] res, int count)
		{ }

		/// <summary>
		/// Float by char into char. Column 1 and the result share the char type but use separate
		/// buffers.
		/// </summary>
		private void process(float[] col1, char[] col2, char[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by char into char. The base writes nothing.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, char[] res, int count)
		{ }

		private void process(float[] col1, char[] col2, double[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// The double buffer is refilled by Op before each write and is not cleared between
				// chunks.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The empty base leaves the double results to an override.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, double[] res, int count)
		{ }

		/// <summary>
		/// Float by char into float, following the same chunked cycle as the other overloads.
		/// </summary>
		private void process(float[] col1, char[] col2, float[] res)
		{
			bool useFilteredOids = _filterOids != null;

			long position_0 = (useFilteredOids || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long position_1 = (useFilteredOids || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool useOids_0 = !useFilteredOids || _columns[0].Count == _filterOids.Count;
			bool useOids_1 = !useFilteredOids || _columns[1].Count == _filterOids.Count;

			long i = 0;
			while (i < _resLength && !_cancelled)
			{
				int count = (int)System.Math.Min(_resLength - i, 100000L);
				if (useOids_0)
					_columns[0].ReadArray(i + position_0, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (useOids_1)
					_columns[1].ReadArray(i + position_1, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);

				// Op must fill res before the write below, which stores the first count entries.
				Op(col1, col2, res, count);

				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Override point for float by char into float. The base body is empty.
		/// </summary>
		virtual internal void Op(float[] col1, char[] col2, float[] res, int count)
		{ }
	}
}
