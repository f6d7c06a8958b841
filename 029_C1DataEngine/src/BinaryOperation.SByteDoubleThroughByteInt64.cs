/*
 * Evaluates a two-operand column operation in chunks for a fixed set of element-type combinations.
 * The first operand is sbyte paired with a double, float or decimal second operand, or byte paired
 * with a long second operand, and each pairing has one overload per result array type. Every
 * process overload reads up to 100000 rows from _columns[0] and _columns[1] into caller-supplied
 * buffers. It hands them to the Op overload with the same three array types, then writes the
 * result buffer to _resultColumn at the same row offset. Where each read starts, and how many rows
 * are produced, comes from shared instance state: _filterOids, _range and _resLength. The Op
 * bodies here are empty, so per-element results come only from overrides.
 */
using System;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Streams _resLength rows through the sbyte/double-to-short pairing. The three arrays are
		/// reused as buffers for every chunk, so each needs room for min(_resLength, 100000)
		/// elements, the largest bufCount the loop ever passes.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, short[] res)
		{
			int bufCount;
			long count = 0;
			// Sets where unfiltered reads of the first column start. With no filter and a column
			// holding a different row count than the range, reads are shifted by
			// _range.StartPosition. For example, StartPosition 500, Length 1000 and Count 5000
			// give 500, so the first chunk reads from row 500. If Count equals the range length,
			// reads start at 0. With a filter set, this is always 0.
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			// Applies the same rule to the second column, decided on its own Count, so one operand
			// can be range-shifted while the other is read from row 0.
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			// True when the first column can be read sequentially: either there is no filter, or
			// its Count equals the filter's Count. Otherwise each chunk is fetched through the
			// _filterOids overload of ReadArray.
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			// Chosen independently of the first column. For example, with 300 oids, a 300-row
			// column 0 and a 5000-row column 1, the first column is read sequentially and the
			// second through the oid list.
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			// A zero or negative _resLength skips the loop entirely, so nothing is read and
			// nothing is written.
			while (count < _resLength)
			{
				// Caps the chunk at 100000 rows, which also keeps the int cast in range. For
				// _resLength 250000 the chunks are 100000, 100000 and 50000, at count 0, 100000
				// and 200000.
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				// Takes either a sequential read from count plus the range shift, or a read that
				// passes _filterOids with count as the starting index into that list.
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				// Both operand buffers are filled before Op runs, and Op is told bufCount as its
				// element count, not the buffer length.
				Op(col1, col2, res, bufCount);
				// Writes at count with no range shift, so result rows run from 0 to _resLength-1
				// wherever the source rows came from. Entries of res that Op leaves unset keep
				// what an earlier chunk put there.
				_resultColumn.WriteArray(count, res, bufCount);
				// Advances only after the write, because WriteArray and the next chunk's reads
				// both use the current count as their offset.
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Element-wise hook for sbyte and double operands into short. The base body does nothing,
		/// so res reaches WriteArray as it was unless a derived class overrides this overload.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, short[] res, int count) { }
		/// <summary>
		/// Runs the same chunked loop with an sbyte result. The only difference from the short
		/// variant is the Op overload it reaches, which is picked at compile time from the three
		/// array types.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, sbyte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			// When a filter exists but this column's Count equals the filter's Count, staticPos1
			// is still 0, so the sequential read starts at row 0 rather than at
			// _range.StartPosition.
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands with an sbyte result. The empty base body leaves the
		/// buffer as it is, and the loop still writes bufCount entries of it.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, sbyte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a byte result. With _resLength 100000, exactly one full
		/// chunk runs; with 100001, a second one-row chunk follows at offset 100000.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, byte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands producing byte values. The base loop relies on an
		/// override to put values into res.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, byte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation writing a char result column. The read paths and offsets match
		/// the numeric-result variants exactly.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, char[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands into char. Here count is the number of valid entries
		/// in all three buffers for this chunk, which can be less than their length on the last
		/// chunk.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, char[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a double result. Because both reads finish before Op, Op
		/// always gets a matched pair of chunks covering result rows count through
		/// count+bufCount-1.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, double[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands into double. The base version does no work.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, double[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a float result, using the same per-column choice between
		/// sequential and oid-driven reads as the other overloads in this file.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, float[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands into float. Overrides write straight into the buffer
		/// that process then hands to WriteArray.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, float[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a decimal result. Decimal elements take 16 bytes, so a full
		/// 100000-row result buffer is about 1.6 MB.
		/// </summary>
		private void process(sbyte[] col1, double[] col2, decimal[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and double operands into decimal. It is empty in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, double[] col2, decimal[] res, int count) { }
		/// <summary>
		/// First overload here with a float second operand, producing long results. Only the buffer
		/// element types and the Op overload differ from the double-operand loops.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, long[] res)
		{
			int bufCount;
			long count = 0;
			// With no filter and _range.StartPosition 0, a column longer than the range still gets
			// offset 0, so a range starting at the first row reads exactly as if unshifted.
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into long. The base body is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, long[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and float operands into int. For _resLength 1, the
		/// loop runs once with bufCount 1 and writes a single row at offset 0.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, int[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into int. When called from the matching process loop,
		/// count always lies between 1 and 100000.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, int[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and float operands into short. If _filterOids is set
		/// but neither column's Count matches it, both reads go through the oid list and both
		/// static offsets are 0.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, short[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into short. It changes nothing unless overridden.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, short[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with an sbyte result. The result offset is count alone,
		/// independent of staticPos1 and staticPos2, so a range starting at row 500 still fills
		/// result rows from 0.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, sbyte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into sbyte. The base implementation is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, sbyte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a byte result. The long count keeps offsets valid past the
		/// int range, while bufCount stays within one 100000-row chunk.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, byte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into byte. It does nothing in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, byte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a char result. The sequential read adds staticPos to count
		/// on every chunk, so the shift applies to each chunk and not just the first.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, char[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into char. It is empty unless overridden.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, char[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a double result. For _resLength 300000 there are three full
		/// chunks, written at offsets 0, 100000 and 200000.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, double[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into double. The base body is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, double[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation where the second operand and the result are both float. The
		/// column buffers and the result buffer are still distinct arrays passed by the caller.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, float[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into float. It does nothing unless a derived class
		/// overrides it.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, float[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation with a decimal result. The filter decision is made once before
		/// the loop, so changing _filterOids during the loop would not switch the read path.
		/// </summary>
		private void process(sbyte[] col1, float[] col2, decimal[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and float operands into decimal. The base version is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, float[] col2, decimal[] res, int count) { }
		/// <summary>
		/// First overload here with a decimal second operand, producing long results. A 100000-row
		/// decimal operand buffer takes about 1.6 MB, the same as a decimal result buffer.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, long[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into long. It is empty in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, long[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands into int. Each column's read path
		/// is fixed before the loop, so every chunk of that column uses the same method.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, int[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into int. The base body does nothing.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, int[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands into short. For _resLength 150000
		/// it writes 100000 rows at 0, then 50000 at 100000.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, short[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into short. It is empty unless overridden.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, short[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands with an sbyte result, using the
		/// same two-column read rules as the overloads above.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, sbyte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into sbyte. The base version is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands with a byte result. The loop ends
		/// when count reaches _resLength exactly, because the last chunk is trimmed to the
		/// remainder.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, byte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into byte. It does nothing in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, byte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands into char.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, char[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into char. The base body is empty.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, char[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands into double. With a 200-oid
		/// filter and both columns at 200 rows, both reads are sequential from row 0.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, double[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into double. It is empty unless overridden.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, double[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for sbyte and decimal operands into float.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, float[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into float. The base version does nothing.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, float[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation where the second operand and the result are both decimal, making
		/// this the largest buffer footprint of the sbyte pairings in this file.
		/// </summary>
		private void process(sbyte[] col1, decimal[] col2, decimal[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for sbyte and decimal operands into decimal. It is empty in the base class.
		/// </summary>
		internal virtual void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count) { }
		/// <summary>
		/// First overload here with a byte first operand and a long second operand, producing long
		/// results. The loop body matches every other process overload.
		/// </summary>
		private void process(byte[] col1, long[] col2, long[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			// As in each overload, the filter check runs first, so a null _filterOids never
			// reaches the Count comparison.
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for byte and long operands into long. The base body is empty.
		/// </summary>
		internal virtual void Op(byte[] col1, long[] col2, long[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for byte and long operands into int.
		/// </summary>
		private void process(byte[] col1, long[] col2, int[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for byte and long operands into int. It does nothing unless overridden.
		/// </summary>
		internal virtual void Op(byte[] col1, long[] col2, int[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for byte and long operands into short. A column whose Count
		/// equals the range length is read from 0 with no shift.
		/// </summary>
		private void process(byte[] col1, long[] col2, short[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for byte and long operands into short. The base version is empty.
		/// </summary>
		internal virtual void Op(byte[] col1, long[] col2, short[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation for byte and long operands with an sbyte result.
		/// </summary>
		private void process(byte[] col1, long[] col2, sbyte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for byte and long operands into sbyte. It is empty in the base class.
		/// </summary>
		internal virtual void Op(byte[] col1, long[] col2, sbyte[] res, int count) { }
		/// <summary>
		/// Runs chunked evaluation where the first operand and the result are both byte.
		/// </summary>
		private void process(byte[] col1, long[] col2, byte[] res)
		{
			int bufCount;
			long count = 0;
			long staticPos1 = ((_filterOids == null && _columns[0].Count != _range.Length) ? _range.StartPosition : 0);
			long staticPos2 = ((_filterOids == null && _columns[1].Count != _range.Length) ? _range.StartPosition : 0);
			bool staticColumn1 = ((_filterOids == null || _columns[0].Count == _filterOids.Count) ? true : false);
			// For example, with 1000 oids, a 1000-row first column and a 1000-row second column,
			// this is true and both reads skip the oid list.
			bool staticColumn2 = ((_filterOids == null || _columns[1].Count == _filterOids.Count) ? true : false);
			while (count < _resLength)
			{
				bufCount = (int)Math.Min(_resLength - count, 100000L);
				if (staticColumn1) _columns[0].ReadArray(count + staticPos1, col1, bufCount); else _columns[0].ReadArray(_filterOids, count, col1, bufCount);
				if (staticColumn2) _columns[1].ReadArray(count + staticPos2, col2, bufCount); else _columns[1].ReadArray(_filterOids, count, col2, bufCount);
				Op(col1, col2, res, bufCount);
				_resultColumn.WriteArray(count, res, bufCount);
				// Advancing count last keeps the next chunk's reads aligned with the rows just
				// written.
				count += (long)bufCount;
			}
		}
		/// <summary>
		/// Hook for byte and long operands into byte. The base body does nothing unless a derived
		/// class overrides it.
		/// </summary>
		internal virtual void Op(byte[] col1, long[] col2, byte[] res, int count) { }
	}
}
