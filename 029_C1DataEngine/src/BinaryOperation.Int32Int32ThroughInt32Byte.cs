/*
 * Applies an element-wise two-input operation in which the first input is an int column and the
 * second is an int, short, sbyte or byte column, storing the results in a column of one of several
 * element types. Each private process overload walks the result positions in chunks of at most
 * 100000 rows. For each chunk it reads from both input columns, either contiguously (shifted by
 * the range start when the column is longer than the range) or gathered through the filter row
 * list. It then hands the buffers to the virtual Op overload whose parameter types match and
 * writes the chunk to the result column at the same position. The Op bodies here are empty, so an
 * override supplies the arithmetic. The process loops only move data, using the _filterOids,
 * _range, _columns, _resLength and _resultColumn fields, which must be set before any process
 * call.
 */
using System;

namespace C1.DataEngine
{
	class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Reads int pairs chunk by chunk, runs the int,int→long Op on each chunk and stores the
		/// results. col1, col2 and res are reusable buffers that each need at least min(_resLength,
		/// 100000) elements, because every chunk fills them from index 0.
		/// </summary>
		private void process(int[] col1, int[] col2, long[] res)
		{
			// A non-null filter list switches reading to the filtered layout and forces both
			// offsets below to 0, since filtered reads are addressed by filter index rather than
			// by row.
			bool filtered = this._filterOids != null;
			// Offset example: range StartPosition 500, Length 1000. A column of 5000 rows is
			// longer than the range, so offset1 is 500 and chunk position 0 reads row 500. A
			// column of exactly 1000 rows already holds just the range, so offset1 is 0.
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			// A direct read is used when there is no filter, or when the column already has one
			// entry per filter row (Count equal to _filterOids.Count). The || short-circuits, so
			// _filterOids.Count is evaluated only when the list is non-null.
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			// pos indexes the result, and both inputs are read for that same pos, which keeps
			// input rows and result rows aligned. If _resLength is 0 or negative, the body never
			// runs and nothing is written.
			for (long pos = 0L; pos < base._resLength; )
			{
				// Each chunk is capped at 100000 rows. For example, _resLength 250000 gives chunks
				// of 100000, 100000 and 50000. The int cast cannot overflow because the value
				// never exceeds 100000.
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					// Contiguous read of chunk values starting at row pos + offset1 into col1 from
					// index 0.
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					// Gather read: the filter list and pos are passed together, so the rows come
					// through the filter entries starting at filter index pos, not at a row
					// number.
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				// Both buffers must be filled before Op runs. Only the first chunk elements are
				// current; later slots may still hold values from an earlier, longer chunk.
				this.Op(col1, col2, res, chunk);
				// The result is written at pos with no offset, so the result column is indexed
				// from 0 whatever the range start is.
				this._resultColumn.WriteArray(pos, res, chunk);
				// Advancing by the chunk size makes pos land exactly on _resLength after the last,
				// possibly shorter, chunk.
				pos += chunk;
			}
		}

		/// <summary>
		/// Same chunked flow with an int result buffer. Because each overload repeats the reading
		/// rules line for line, a change to offset or filter handling has to be carried into every
		/// overload to keep them consistent.
		/// </summary>
		private void process(int[] col1, int[] col2, int[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				// With _resLength 100000 exactly, a single full chunk runs and pos becomes 100000,
				// which ends the loop.
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// The short[] result type makes overload resolution pick the Op(int[], int[], short[],
		/// int) hook at the call below, and WriteArray receives that same short buffer.
		/// </summary>
		private void process(int[] col1, int[] col2, short[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// sbyte-result variant. With no filter, a 1000-row column and range Length 1000, both
		/// offsets are 0. Since 1000 is below 100000, one ReadArray per column, one Op and one
		/// WriteArray run in total.
		/// </summary>
		private void process(int[] col1, int[] col2, sbyte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// byte-result variant. With a 300-entry filter list, a left column of 300 entries gives
		/// direct1 true and is read contiguously from pos. A right column of 5000 rows gives
		/// direct2 false and is gathered through the filter.
		/// </summary>
		private void process(int[] col1, int[] col2, byte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// char-result variant. The loop does not interpret values; it moves count elements between
		/// columns and buffers, so what a char result means is decided entirely by the Op override.
		/// </summary>
		private void process(int[] col1, int[] col2, char[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// double-result variant. Each input decides independently between an offset read and a
		/// filter gather, so within one chunk the left column can be read directly while the right
		/// one is gathered.
		/// </summary>
		private void process(int[] col1, int[] col2, double[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// float-result variant. res is reused across chunks and never cleared, and WriteArray
		/// copies slots 0 to count-1 as they stand after Op, whether or not Op assigned them.
		/// </summary>
		private void process(int[] col1, int[] col2, float[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// decimal-result variant. The 100000-row cap bounds the decimal buffer, so a caller sizing
		/// res at 100000 elements covers any _resLength.
		/// </summary>
		private void process(int[] col1, int[] col2, decimal[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				// On the last chunk, for example with 30000 rows left, chunk is 30000. The buffers
				// keep their larger size and only their first 30000 slots are read, computed and
				// written.
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// The second input is now short. col2 and the second column's reads carry 16-bit values,
		/// while the position, offset and filter logic matches the int,int overloads, and results
		/// are long.
		/// </summary>
		private void process(int[] col1, short[] col2, long[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→int variant. The first input is always read through _columns[0] and the second
		/// through _columns[1], so the column order must match the parameter order of the matching
		/// Op.
		/// </summary>
		private void process(int[] col1, short[] col2, int[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// The second input and the result are both short. The same chunk of the same pos feeds Op
		/// and WriteArray, so a result is written only for rows that were just read.
		/// </summary>
		private void process(int[] col1, short[] col2, short[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→sbyte variant. Offsets are computed once before the loop, so the columns'
		/// Count and the range are expected to stay unchanged while the chunks run.
		/// </summary>
		private void process(int[] col1, short[] col2, sbyte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→byte variant. When filtered, both offsets are 0 even for a long direct-read
		/// column, because a column whose Count equals the filter count is addressed by filter
		/// index.
		/// </summary>
		private void process(int[] col1, short[] col2, byte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→char variant. Because reads happen in fixed 100000-row chunks, memory use
		/// stays bounded by the buffers no matter how many rows the result has.
		/// </summary>
		private void process(int[] col1, short[] col2, char[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→double variant. Example with a filter: 150000 filter ids and a 9000-row left
		/// column. Chunk one gathers filter indices 0 to 99999 and chunk two gathers 100000 to
		/// 149999.
		/// </summary>
		private void process(int[] col1, short[] col2, double[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→float variant, which takes the same read, Op and write path. Every step uses
		/// pos, not pos plus offset, for the result column.
		/// </summary>
		private void process(int[] col1, short[] col2, float[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,short→decimal variant. Op receives the chunk size as its count argument and must not
		/// rely on buffer length, since the buffers can be longer than the current chunk.
		/// </summary>
		private void process(int[] col1, short[] col2, decimal[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// The second input is now sbyte, with a long result. Only the element type of col2 and the
		/// Op overload differ from the earlier groups.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, long[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→int variant. When there is no filter, direct1 and direct2 are both true, so
		/// each column is read contiguously and only the offsets differ per column.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, int[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→short variant. Example: range StartPosition 0 and a 2000-row column with range
		/// Length 1000 give offset 0 anyway, so a zero range start makes the offset choice
		/// irrelevant.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, short[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→sbyte variant, where the second input and the result share the 8-bit signed
		/// type but remain separate buffers, so Op reads col2 and writes res independently.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, sbyte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→byte variant. Result rows are produced strictly in ascending pos order, one
		/// chunk at a time, and each chunk is written before the next read starts.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, byte[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→char variant. Reading both inputs before Op and writing right after keeps
		/// col1, col2 and res in step for exactly one chunk at a time.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, char[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→double variant. When the filter list is empty (Count 0) and a column is also
		/// empty, direct reads are chosen, but with _resLength 0 no read happens.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, double[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→float variant, which follows the same rules. A filtered column that is neither
		/// the filter length nor read directly goes through the filter-list ReadArray overload.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, float[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,sbyte→decimal variant. Example: _resLength 100001 runs two chunks, 100000 rows then
		/// 1 row, and the second Op call gets count 1.
		/// </summary>
		private void process(int[] col1, sbyte[] col2, decimal[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// The second input is now byte, with a long result. Here the byte type describes the
		/// second input buffer, not the result.
		/// </summary>
		private void process(int[] col1, byte[] col2, long[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,byte→int variant. The direct-versus-gather choice and the offsets are fixed for the
		/// whole call, so every chunk of one column uses the same read style.
		/// </summary>
		private void process(int[] col1, byte[] col2, int[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// int,byte→short variant, the last process overload. Its loop mirrors the others: read
		/// both inputs, call the matching Op with the chunk count, write at pos, advance.
		/// </summary>
		private void process(int[] col1, byte[] col2, short[] res)
		{
			bool filtered = this._filterOids != null;
			long offset1 = ((filtered || this._columns[0].Count == base._range.Length) ? 0L : base._range.StartPosition);
			long offset2 = ((filtered || this._columns[1].Count == base._range.Length) ? 0L : base._range.StartPosition);
			bool direct1 = !filtered || this._columns[0].Count == this._filterOids.Count;
			bool direct2 = !filtered || this._columns[1].Count == this._filterOids.Count;
			for (long pos = 0L; pos < base._resLength; )
			{
				int chunk = (int)Math.Min(base._resLength - pos, 100000L);
				if (direct1)
				{
					this._columns[0].ReadArray(pos + offset1, col1, chunk);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, pos, col1, chunk);
				}
				if (direct2)
				{
					this._columns[1].ReadArray(pos + offset2, col2, chunk);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, pos, col2, chunk);
				}
				this.Op(col1, col2, res, chunk);
				this._resultColumn.WriteArray(pos, res, chunk);
				pos += chunk;
			}
		}

		/// <summary>
		/// Hook for the int,int→long case. It gets the filled buffers and count, the number of
		/// valid leading elements. The base body is empty, so without an override res goes to
		/// WriteArray with whatever it already held.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// int,int→int hook. Only indices 0 to count-1 of each array belong to the current chunk.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// int,int→short hook, called by the short-result process overload once per chunk with
		/// count at most 100000.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// int,int→sbyte hook. col1 and col2 are read-only inputs for the chunk, and res is the
		/// only buffer that process writes out afterwards.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, int[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// int,int→char hook. process writes res as chars exactly as this method leaves it.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// int,int→double hook. The empty base body makes this a no-op unless a derived type
		/// overrides it.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, double[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, int[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// int,int→decimal hook. count can be smaller than the buffer lengths on the final chunk.
		/// </summary>
		internal virtual void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First hook with a short second input, here producing long results. It is chosen purely
		/// by the static array types passed from process.
		/// </summary>
		internal virtual void Op(int[] col1, short[] col2, long[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, short[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// int,short→short hook. res and col2 have the same element type but are distinct arrays
		/// supplied by the caller.
		/// </summary>
		internal virtual void Op(int[] col1, short[] col2, short[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, short[] col2, byte[] res, int count)
		{
		}
		/// <summary>
		/// int,short→char hook, reached only through the matching process overload.
		/// </summary>
		internal virtual void Op(int[] col1, short[] col2, char[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, short[] col2, double[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, short[] col2, float[] res, int count)
		{
		}
		/// <summary>
		/// int,short→decimal hook, called once per chunk after both input buffers are filled.
		/// </summary>
		internal virtual void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First hook with an sbyte second input, with long results.
		/// </summary>
		internal virtual void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
		}
		/// <summary>
		/// int,sbyte→sbyte hook. Each call covers one chunk starting at result position pos, which
		/// this method does not receive, so the computation must depend only on the buffer
		/// contents.
		/// </summary>
		internal virtual void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
		}
		/// <summary>
		/// int,sbyte→double hook, a no-op in this class.
		/// </summary>
		internal virtual void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
		}
		internal virtual void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
		}
		/// <summary>
		/// First hook with a byte second input, with long results.
		/// </summary>
		internal virtual void Op(int[] col1, byte[] col2, long[] res, int count)
		{
		}
		/// <summary>
		/// int,byte→int hook, paired with the process overload that supplies int[] results.
		/// </summary>
		internal virtual void Op(int[] col1, byte[] col2, int[] res, int count)
		{
		}
		/// <summary>
		/// int,byte→short hook, the last Op overload. Like the others it gets count rather than the
		/// buffer lengths as the number of elements to handle.
		/// </summary>
		internal virtual void Op(int[] col1, byte[] col2, short[] res, int count)
		{
		}
	}
}
