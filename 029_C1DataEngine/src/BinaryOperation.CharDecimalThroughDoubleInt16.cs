/*
 * Evaluates an operation on two columns over a set of rows in fixed-size chunks. There is one
 * private process overload for each combination of input and result element types. Each overload
 * reads up to 100000 values from _columns[0] and _columns[1] into buffers the caller supplies,
 * passes them to the matching virtual Op, and writes the result buffer into _resultColumn at the
 * same zero-based position. All overloads share the same state: _filterOids selects rows when it
 * is set, _range supplies a start offset when it is not, and _resLength sets how many results are
 * produced. The Op hooks here have empty bodies, so the result buffer is written back unchanged
 * unless a derived type overrides the Op overload that process calls.
 */
using System;
namespace C1.DataEngine
{
	/// <summary>
	/// Each process overload is paired with an Op overload that takes the same three array types,
	/// so adding a new type combination means adding both with matching signatures.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Combines a char column with a decimal column into short results. The three arrays are
		/// reused as scratch buffers for every chunk, so each must hold at least min(_resLength,
		/// 100000) elements, because each chunk reads and writes that many entries from index 0.
		/// When _resLength is zero or negative the loop body never runs and nothing is written.
		/// </summary>
		private void process(char[] col1, decimal[] col2, short[] res)
		{
			// A non-null _filterOids switches the reads from a plain row range to a filtered row
			// set.
			bool flag = this._filterOids != null;
			// Start offset for column 0. Reading begins at _range.StartPosition only when there is
			// no filter and the column's Count differs from the range length. A column that holds
			// exactly _range.Length values is treated as already local to the range. Example: with
			// range start 500 and length 1000, a 5000-row column is read from 500 + num3, and a
			// 1000-row column from num3.
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			// Column 0 is read sequentially when there is no filter, or when its Count already
			// equals the number of filter oids, meaning it holds only the filtered rows; otherwise
			// rows are fetched through _filterOids. num is 0 whenever a filter exists, so
			// sequential reads of a pre-filtered column start at num3.
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			// The same test is made for column 1 independently, so one operand may be read through
			// the oids while the other is read directly.
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			// num3 counts the results produced so far and is also the zero-based write position in
			// _resultColumn.
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				// The chunk size is the remaining count capped at 100000, which keeps the cast to
				// int in range and bounds buffer use. Example: a _resLength of 250000 gives chunks
				// of 100000, 100000 and 50000.
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					// Filtered read: the oid list is passed with chunk start num3 and count num4
					// instead of a row position.
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				// Op must run after both reads and before the write. Only the first num4 entries
				// are valid, because the tail of each buffer may still hold values from an
				// earlier, larger chunk.
				this.Op(col1, col2, res, num4);
				// Results are written at the zero-based position num3, not at the source offset,
				// so the result column is filled densely regardless of _range.StartPosition or
				// filtering.
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Element-wise hook for char and decimal operands producing short results. count is the
		/// valid length of the current chunk, between 1 and 100000. The body is empty, so res keeps
		/// whatever it held before, and process writes that content out.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// The same chunked loop, producing sbyte results from char and decimal inputs. The buffers
		/// need room for min(_resLength, 100000) elements.
		/// </summary>
		private void process(char[] col1, decimal[] col2, sbyte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				// The int cast cannot overflow, because Math.Min caps the value at 100000.
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Hook for sbyte results. Because the body is empty, the sbyte buffer is written out
		/// unchanged.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Byte-result variant for char and decimal columns. The offsets and read modes are
		/// computed once before the loop and reused for every chunk.
		/// </summary>
		private void process(char[] col1, decimal[] col2, byte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				// Advancing by num4 ends the loop exactly at _resLength, because the last chunk is
				// sized to the remainder.
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Byte-result hook. Only indexes 0 to count - 1 belong to the current chunk.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Char-result variant for char and decimal inputs. When a filter is set, both offsets are
		/// 0 and _filterOids.Count decides how each column is read.
		/// </summary>
		private void process(char[] col1, decimal[] col2, char[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					// Taken when column 1's Count differs from the number of filter oids, so its
					// values are gathered through the oids from position num3.
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Char-result hook for char and decimal operands, called once per chunk.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Double-result variant. Example: an unfiltered 1000-row range over 1000-row columns runs
		/// a single chunk, with both offsets at 0.
		/// </summary>
		private void process(char[] col1, decimal[] col2, double[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Double-result hook for char and decimal operands. process writes res to _resultColumn
		/// immediately after this returns.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Float-result variant of the same loop for char and decimal inputs.
		/// </summary>
		private void process(char[] col1, decimal[] col2, float[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Float-result hook. The empty body leaves the float buffer as it was.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal-result variant for char and decimal inputs, the last overload with char and
		/// decimal operands.
		/// </summary>
		private void process(char[] col1, decimal[] col2, decimal[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				// The read and write positions differ whenever num is non-zero. Example: with
				// range start 500, the second chunk reads from 100500 but writes at 100000.
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Decimal-result hook for char and decimal operands.
		/// </summary>
		internal virtual void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// First overload with double and long inputs, producing long results. The loop matches the
		/// char/decimal forms; only the buffer element types change.
		/// </summary>
		private void process(double[] col1, long[] col2, long[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				// Each chunk's results land directly after the previous chunk's, because num3 has
				// been advanced by the earlier chunk sizes.
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Hook for double and long operands with long results, called with a count between 1 and
		/// 100000.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Int-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, int[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				// Inside the loop, _resLength - num3 is always positive, so every chunk has at
				// least one element.
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Int-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Short-result variant for double and long inputs. Each chunk performs two reads, one Op
		/// call and one write, in that order.
		/// </summary>
		private void process(double[] col1, long[] col2, short[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Short-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Sbyte-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, sbyte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			// Example: with a filter of 300 oids, a 300-row column 1 is read directly from num3,
			// while a column of any other size goes through the oids.
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Sbyte-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Byte-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, byte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Byte-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Char-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, char[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					// The oid list, chunk start num3 and count num4 are handed to column 1's
					// ReadArray, so rows are resolved through the filter rather than by position.
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Char-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Double-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, double[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Double-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Float-result variant for double and long inputs.
		/// </summary>
		private void process(double[] col1, long[] col2, float[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Float-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal-result variant for double and long inputs, the last overload with double and
		/// long operands.
		/// </summary>
		private void process(double[] col1, long[] col2, decimal[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Decimal-result hook for double and long operands.
		/// </summary>
		internal virtual void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// First overload with double and int inputs, producing long results. Its offsets, read
		/// modes and chunking follow the same rules as the char/decimal forms.
		/// </summary>
		private void process(double[] col1, int[] col2, long[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Long-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Int-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, int[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Int-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Short-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, short[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Short-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Sbyte-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, sbyte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Sbyte-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Byte-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, byte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Byte-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Char-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, char[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Char-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Double-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, double[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Double-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Float-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, float[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Float-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal-result variant for double and int inputs.
		/// </summary>
		private void process(double[] col1, int[] col2, decimal[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Decimal-result hook for double and int operands.
		/// </summary>
		internal virtual void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
		}

		/// <summary>
		/// First overload with double and short inputs, producing long results.
		/// </summary>
		private void process(double[] col1, short[] col2, long[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				// If the loop ended early, for example because a read threw, results already
				// written for earlier chunks would stay in _resultColumn.
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Long-result hook for double and short operands.
		/// </summary>
		internal virtual void Op(double[] col1, short[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Int-result variant for double and short inputs.
		/// </summary>
		private void process(double[] col1, short[] col2, int[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Int-result hook for double and short operands.
		/// </summary>
		internal virtual void Op(double[] col1, short[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Short-result variant for double and short inputs. col2 and res have the same element
		/// type but are passed as separate parameters.
		/// </summary>
		private void process(double[] col1, short[] col2, short[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Short-result hook for double and short operands.
		/// </summary>
		internal virtual void Op(double[] col1, short[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Sbyte-result variant for double and short inputs.
		/// </summary>
		private void process(double[] col1, short[] col2, sbyte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Sbyte-result hook for double and short operands.
		/// </summary>
		internal virtual void Op(double[] col1, short[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Byte-result variant for double and short inputs, the last overload in this class.
		/// </summary>
		private void process(double[] col1, short[] col2, byte[] res)
		{
			bool flag = this._filterOids != null;
			long num = (!flag && this._columns[0].Count != this._range.Length) ? this._range.StartPosition : 0L;
			long num2 = (!flag && this._columns[1].Count != this._range.Length) ? this._range.StartPosition : 0L;
			bool flag2 = !flag || this._columns[0].Count == this._filterOids.Count;
			bool flag3 = !flag || this._columns[1].Count == this._filterOids.Count;
			long num3 = 0L;
			while (num3 < this._resLength)
			{
				int num4 = (int)Math.Min(this._resLength - num3, 100000L);
				if (flag2)
				{
					this._columns[0].ReadArray(num3 + num, col1, num4);
				}
				else
				{
					this._columns[0].ReadArray(this._filterOids, num3, col1, num4);
				}
				if (flag3)
				{
					this._columns[1].ReadArray(num3 + num2, col2, num4);
				}
				else
				{
					this._columns[1].ReadArray(this._filterOids, num3, col2, num4);
				}
				this.Op(col1, col2, res, num4);
				// As in every overload, only the first num4 entries of res are written, so a
				// shorter final chunk does not copy stale values from a previous chunk.
				this._resultColumn.WriteArray(num3, res, num4);
				num3 += (long)num4;
			}
		}

		/// <summary>
		/// Byte-result hook for double and short operands. With the empty body, the byte buffer
		/// passes through to _resultColumn unchanged.
		/// </summary>
		internal virtual void Op(double[] col1, short[] col2, byte[] res, int count)
		{
		}
	}
}
